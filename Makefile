REFS = -r:System.Web.dll -r:System.Data.dll -r:System.Configuration.dll -r:System.Data.DataSetExtensions.dll -r:System.Core.dll -r:System.Web.Extensions.dll
SRC = $(shell find src -name '*.cs')
WEB = fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:9000
NGINX = nginx -p $(CURDIR)/ -c nginx.conf -g 'daemon off;'

all: src/bin/Site.dll src/bin/Stubs.dll

src/bin/Site.dll: $(SRC)
	mkdir -p src/bin
	mcs -t:library -out:$@ $(REFS) $(SRC)

src/bin/Stubs.dll: src/bin/Site.dll stubs/*.cs
	mcs -t:library -out:$@ -r:System.Web.dll -r:System.Data.dll -r:$< stubs/*.cs

db:
	service mariadb start
	mariadb -e "drop database if exists hospital; create database hospital character set utf8mb4; \
	  create user if not exists hospital@localhost identified by 'hospital'; grant all on hospital.* to hospital@localhost;"
	mariadb hospital < src/App_Data/schema.sql
	mariadb hospital < stubs/sample.sql

run: all db
	$(NGINX) & ngx=$$!; trap "kill $$ngx" EXIT; $(WEB)

test: all db
	@$(NGINX) & ngx=$$!; $(WEB) > web.log 2>&1 & web=$$!; \
	bash tests/run.sh; rc=$$?; kill $$ngx $$web; exit $$rc

.PHONY: all db run test
